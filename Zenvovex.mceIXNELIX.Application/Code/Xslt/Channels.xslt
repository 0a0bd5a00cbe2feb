<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the channel DataSet's XML (ChannelDA.GetAllChannels) into what XmlSerializer reads as Channels. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" />
  <xsl:template match="/">
    <ArrayOfChannel>
      <xsl:for-each select="/*/Channel">
        <Channel>
          <Id><xsl:value-of select="Id" /></Id>
          <Number><xsl:value-of select="Number" /></Number>
          <Name><xsl:value-of select="Name" /></Name>
          <Description><xsl:value-of select="Description" /></Description>
          <Tags><xsl:value-of select="Tags" /></Tags>
        </Channel>
      </xsl:for-each>
    </ArrayOfChannel>
  </xsl:template>
</xsl:stylesheet>
